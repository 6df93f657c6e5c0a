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
DELIMITER ;
