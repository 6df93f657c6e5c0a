-- Stand-in for the host notebook program's database: the tables and procedures of it that the
-- add-ins and the stand-in host touch, for MariaDB. Load it with: mysql < stubs/Host/schema.sql
CREATE DATABASE IF NOT EXISTS eln;
CREATE USER IF NOT EXISTS 'eln'@'localhost' IDENTIFIED BY 'eln';
CREATE USER IF NOT EXISTS 'eln'@'127.0.0.1' IDENTIFIED BY 'eln';
GRANT ALL ON eln.* TO 'eln'@'localhost';
GRANT ALL ON eln.* TO 'eln'@'127.0.0.1';
USE eln;

-- The notebook's sections (hosted ones name their container section and subsection field),
-- their grid cells as XML, and the add-ins' saved configurations.
CREATE TABLE IF NOT EXISTS ELN_sections (
  section_key INT PRIMARY KEY,
  section_type VARCHAR(200) NOT NULL,
  name VARCHAR(200) NOT NULL,
  position INT NOT NULL,
  container_key INT NULL,
  container_field VARCHAR(200) NULL,
  modified DATETIME NULL
);
CREATE TABLE IF NOT EXISTS ELN_section_cells (
  section_key INT NOT NULL,
  field_key INT NOT NULL,
  data LONGTEXT NOT NULL,
  PRIMARY KEY (section_key, field_key)
);
CREATE TABLE IF NOT EXISTS ELN_addin_configurations (
  addin_key INT PRIMARY KEY,
  configuration LONGTEXT NOT NULL
);

-- Documents of document cells: the live row, and one history row per saving action.
CREATE TABLE IF NOT EXISTS ENA_actions (
  action_key INT AUTO_INCREMENT PRIMARY KEY,
  created DATETIME NOT NULL
);
CREATE TABLE IF NOT EXISTS ELN_documents (
  section_key INT NOT NULL,
  field_key INT NOT NULL,
  action_key INT NULL,
  document_type INT NULL,
  extension VARCHAR(20) NULL,
  data LONGBLOB NULL,
  data_size INT NOT NULL DEFAULT 0,
  index_data LONGBLOB NULL,
  summary TEXT NULL,
  PRIMARY KEY (section_key, field_key)
);
CREATE TABLE IF NOT EXISTS ENA_documents (
  action_key INT NOT NULL,
  section_key INT NOT NULL,
  field_key INT NOT NULL,
  document_type INT NULL,
  extension VARCHAR(20) NULL,
  data LONGBLOB NULL,
  data_size INT NOT NULL DEFAULT 0,
  PRIMARY KEY (action_key, section_key, field_key)
);

DELIMITER //
CREATE OR REPLACE PROCEDURE Document_Cell_INITIALIZE(IN sectionKey INT, IN fieldKey INT)
BEGIN
  INSERT IGNORE INTO ELN_documents (section_key, field_key, data_size) VALUES (sectionKey, fieldKey, 0);
END //

CREATE OR REPLACE PROCEDURE Document_Cell_SAVE(IN sectionKey INT, IN fieldKey INT, IN documentType INT,
  IN extension VARCHAR(20), IN dataIn LONGBLOB, IN indexDataIn LONGBLOB, IN summaryIn TEXT)
BEGIN
  DECLARE actionKey INT;
  INSERT INTO ENA_actions (created) VALUES (NOW());
  SET actionKey = LAST_INSERT_ID();
  UPDATE ELN_documents SET action_key = actionKey, document_type = documentType, extension = extension,
    data = dataIn, data_size = IFNULL(LENGTH(dataIn), 0), index_data = indexDataIn, summary = summaryIn
    WHERE section_key = sectionKey AND field_key = fieldKey;
  INSERT INTO ENA_documents (action_key, section_key, field_key, document_type, extension, data, data_size)
    VALUES (actionKey, sectionKey, fieldKey, documentType, extension, dataIn, IFNULL(LENGTH(dataIn), 0));
END //

CREATE OR REPLACE PROCEDURE ENP_after_document_save(IN sKey INT, IN fKey INT)
BEGIN
  UPDATE ELN_sections SET modified = NOW() WHERE section_key = sKey;
END //
-- The naming function the Create Screening add-in's Database naming selects from: the next
-- experiment name for a metadata text (the screening's section name), counted per metadata.
CREATE TABLE IF NOT EXISTS screening_name_counters (
  metadata VARCHAR(200) PRIMARY KEY,
  counter INT NOT NULL
) //
CREATE OR REPLACE FUNCTION screening_next_name(counters INT, metadata VARCHAR(200)) RETURNS VARCHAR(250)
MODIFIES SQL DATA
BEGIN
  DECLARE n INT;
  INSERT INTO screening_name_counters (metadata, counter) VALUES (metadata, counters)
    ON DUPLICATE KEY UPDATE counter = counter + counters;
  SELECT counter INTO n FROM screening_name_counters WHERE screening_name_counters.metadata = metadata;
  RETURN CONCAT(metadata, '-DB', LPAD(n, 3, '0'));
END //
DELIMITER ;

-- The compounds the reaction toolbar's search add-in finds by name.
CREATE TABLE IF NOT EXISTS compounds (
  name VARCHAR(200) PRIMARY KEY,
  formula VARCHAR(100) NOT NULL,
  mw DOUBLE NOT NULL,
  structure TEXT NOT NULL
);
INSERT IGNORE INTO compounds (name, formula, mw, structure) VALUES
  ('Methanol', 'CH4O', 32.04, '<CDXML><page><fragment id="1"><n id="2" p="0 0" Element="6"/><n id="3" p="14.4 0" Element="8"/><b id="4" B="2" E="3"/></fragment></page></CDXML>'),
  ('Ethanol', 'C2H6O', 46.07, '<CDXML><page><fragment id="1"><n id="2" p="0 0" Element="6"/><n id="3" p="14.4 0" Element="6"/><n id="4" p="28.8 0" Element="8"/><b id="5" B="2" E="3"/><b id="6" B="3" E="4"/></fragment></page></CDXML>'),
  ('Ethyl acetate', 'C4H8O2', 88.11, '<CDXML><page><fragment id="1"><n id="2" p="0 0" Element="6"/><n id="3" p="14.4 0" Element="6"/><n id="4" p="28.8 0" Element="8"/><n id="5" p="14.4 14.4" Element="8"/><n id="6" p="43.2 0" Element="6"/><n id="7" p="57.6 0" Element="6"/><b id="8" B="2" E="3"/><b id="9" B="3" E="4"/><b id="10" B="3" E="5" Order="2"/><b id="11" B="4" E="6"/><b id="12" B="6" E="7"/></fragment></page></CDXML>');
